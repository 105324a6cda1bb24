/*
 * Computes SHA-384 or SHA-512 digests, chosen by the bit count given to the constructor. JoinForm
 * packs input bytes big-endian into 64-bit words, and each group of 16 words is compressed by
 * ProcessBlock into eight chaining values. ViewMemory then pads the tail, appends the 128-bit bit
 * length and writes out the leading 6 or 8 chaining values. DeployTextFile runs that sequence for
 * one buffer. All of this is mutable instance state, so calls on one instance must not interleave,
 * and ViewMemory resets it through LoadPath so the next message starts fresh.
 */
using System;

namespace MivaFen.Win
{
	/// <summary>
	/// Class that computes SHA-384 or SHA-512 hashes.
	/// </summary>
	internal class EmulatorScope : Server
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EmulatorScope"/> class.
		/// </summary>
		/// <param name="bitCount">Bit count (384 or 512).</param>
		internal EmulatorScope(int bitCount)
			: base()
		{
			// The bit count selects both the initial values in LoadPath and how many output words
			// ViewMemory writes; only 384 and 512 select a set of initial values.
			this.idCount = bitCount;
			// Eight bytes, one 64-bit word, collect input that does not yet fill a whole word.
			this.wordBuffer = new byte[8];
			// The reset must run after idCount is set, because it picks the initial chaining
			// values from it.
			this.LoadPath();
		}

		/// <summary>
		/// Generates the hash.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="startIndex">Start index.</param>
		/// <param name="length">The length.</param>
		/// <returns>The 512 bit hash if bit count is 512 or the 384 bit hash if bit count is 384.</returns>
        internal override byte[] DeployTextFile(byte[] source, int startIndex, int length)
		{
			// 384 gives 48 bytes and 512 gives 64, matching the 6 or 8 words ViewMemory writes.
			var keySize = this.idCount / 8;
			var key = new byte[keySize];

			// Any bytes already fed through JoinForm and not yet finalized are hashed together
			// with this buffer.
			this.JoinForm(source, startIndex, length);
			// Finalizing also resets the state, so a second call on the same instance hashes its
			// input on its own.
			this.ViewMemory(key, 0);

			return key;
		}

		/// <summary>
		/// Reads a big-endian 64 bit integer.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="index">The index.</param>
		/// <returns>The 64 bit integer.</returns>
		internal ulong RegisterGroup(byte[] source, int index)
		{
			// Reads eight bytes at index as two big-endian 32-bit halves; bytes 01 02 03 04 05 06
			// 07 08 give 0x0102030405060708. The caller must ensure index + 7 lies within source.
			var left = ((uint)source[index] << 24) | ((uint)source[index + 1] << 16) | ((uint)source[index + 2] << 8) | source[index + 3];
			var right = (uint)source[index + 4] << 24;
			right |= (uint)source[index + 5] << 16;
			right |= (uint)source[index + 6] << 8;
			right |= source[index + 7];

			return ((ulong)left << 32) | right;
		}

		/// <summary>
		/// To bytes the specified num.
		/// </summary>
		/// <param name="number">The number.</param>
		/// <param name="buffer">The buffer.</param>
		/// <param name="index">The index.</param>
		internal void ShowControl(ulong number, byte[] buffer, int index)
		{
			// Inverse of RegisterGroup: the most significant byte goes first, so
			// 0x0102030405060708 becomes 01 02 ... 08 at index through index + 7.
			buffer[index] = (byte)(number >> 56);
			buffer[index + 1] = (byte)(number >> 48);
			buffer[index + 2] = (byte)(number >> 40);
			buffer[index + 3] = (byte)(number >> 32);
			buffer[index + 4] = (byte)(number >> 24);
			buffer[index + 5] = (byte)(number >> 16);
			buffer[index + 6] = (byte)(number >> 8);
			buffer[index + 7] = (byte)(number);
		}
		/// <summary>
		/// Processes the specified source list.
		/// </summary>
		/// <param name="source">The source list.</param>
		/// <param name="startIndex">Start index.</param>
		/// <param name="length">The length.</param>
        internal void JoinForm(byte[] source, int startIndex, int length)
		{
			// While a partial word is pending, bytes are added one at a time until it fills, so
			// that the bulk loop below can read whole words straight from source.
			while (this.wordBufferOffset != 0 && length > 0)
			{
                this.wordBuffer[this.wordBufferOffset++] = source[startIndex];

				if (this.wordBufferOffset == this.wordBuffer.Length)
				{
					// A completed word goes into the 16-word block; the 16th word triggers
					// compression, which sets wordOffset back to 0.
					this.words[this.wordOffset++] = this.RegisterGroup(this.wordBuffer, 0);

					if (this.wordOffset == 16)
						this.ProcessBlock();

					this.wordBufferOffset = 0;
				}

				this.byteCountLow ++;
				startIndex++;
				length--;
			}

			// Bulk path for whole words. On entry wordBufferOffset is 0, either from the start or
			// because the first loop filled and flushed the partial word. The strict comparison
			// leaves an exact final 8 bytes to the byte loop, which packs them the same way.
			while (length > this.wordBuffer.Length)
			{
                this.words[this.wordOffset++] = this.RegisterGroup(source, startIndex);
				if (this.wordOffset == 16)
					this.ProcessBlock();

				startIndex += this.wordBuffer.Length;
				length -= this.wordBuffer.Length;
				this.byteCountLow += this.wordBuffer.Length;
			}

			// Up to 8 leftover bytes go into wordBuffer and stay pending for the next JoinForm or
			// for padding.
			while (length > 0)
			{
                this.wordBuffer[this.wordBufferOffset++] = source[startIndex];

				if (this.wordBufferOffset == this.wordBuffer.Length)
				{
					this.words[this.wordOffset++] = this.RegisterGroup(this.wordBuffer, 0);

					if (this.wordOffset == 16)
						this.ProcessBlock();

					this.wordBufferOffset = 0;
				}

				// byteCountLow counts bytes, not bits; it is turned into the bit length only at
				// finalization.
				this.byteCountLow ++;
				startIndex++;
				length--;
			}
		}

		/// <summary>
		/// Pads the last block and appends the message length.
		/// </summary>
		internal void UncheckResource()
		{
			// The bit length is 128 bits wide, and a byte count above 2^61 would overflow when
			// shifted left by 3. The top three bits therefore carry into byteCountHigh, which then
			// holds exactly the upper 64 bits of the bit count.
			if (this.byteCountLow > 0x1FFFFFFFFFFFFFFFL)
			{
				this.byteCountHigh += (this.byteCountLow >> 61);
				this.byteCountLow &= 0x1FFFFFFFFFFFFFFFL;
			}

			// Captured before padding, because the padding bytes below are also counted into
			// byteCountLow.
			var bitsLow = this.byteCountLow << 3;
			var bitsHigh = this.byteCountHigh;

			// Appends the single 1 bit that starts the padding, as byte 0x80.
			this.wordBuffer[this.wordBufferOffset++] = 0x80;

			if (this.wordBufferOffset == this.wordBuffer.Length)
			{
				this.words[this.wordOffset++] = this.RegisterGroup(this.wordBuffer, 0);

				if (this.wordOffset == 16)
					this.ProcessBlock();

				this.wordBufferOffset = 0;
			}

			this.byteCountLow ++;

			// Zero-fills to the next word boundary. For a 3-byte message, 0x80 lands at position 3
			// and four zeros follow; words[0] is then packed and wordOffset becomes 1.
			while (this.wordBufferOffset != 0)
			{
				this.wordBuffer[this.wordBufferOffset++] = 0;

				if (this.wordBufferOffset == this.wordBuffer.Length)
				{
					this.words[this.wordOffset++] = this.RegisterGroup(this.wordBuffer, 0);

					if (this.wordOffset == 16)
						this.ProcessBlock();

					this.wordBufferOffset = 0;
				}

				this.byteCountLow ++;
			}

			// Words 14 and 15 are reserved for the length. If the block already uses them, it is
			// compressed with zeros after the data, and the length goes into a fresh block that
			// ProcessBlock has cleared. With wordOffset 1 from the 3-byte example, no extra block
			// is needed.
			if (this.wordOffset > 14)
				this.ProcessBlock();

			// The bit length is stored high word first; for 3 bytes, words[14] is 0 and words[15]
			// is 24.
			this.words[14] = (ulong)bitsHigh;
			this.words[15] = (ulong)bitsLow;

			this.ProcessBlock();
		}

		/// <summary>
		/// Resets the hash state.
		/// </summary>
		internal void LoadPath()
		{
			// Clears all buffering and counters so a new message can start.
			this.wordOffset = 0;

			Array.Clear(this.words, 0, this.words.Length);
			this.byteCountLow = 0;
			this.byteCountHigh = 0;
			this.wordBufferOffset = 0;

			Array.Clear(this.wordBuffer, 0, this.wordBuffer.Length);

			// Standard SHA-384 initial hash values. Apart from the output length, this set is the
			// only difference from SHA-512, which uses the set below.
			if (this.idCount == 384)
			{
				this.nextUri = 0xcbbb9d5dc1059ed8;
				this.nameInstance = 0x629a292a367cd507;
				this.lineHeader = 0x9159015a3070dd17;
				this.outputID = 0x152fecd8f70e5939;
				this.containerSet = 0x67332667ffc00b31;
				this.activeVariable = 0x8eb44a8768581511;
				this.currentQuery = 0xdb0c2e0d64f98fa7;
				this.colorMap = 0x47b5481dbefa4fa4;
			}


			if (this.idCount == 512)
			{
				this.nextUri = 0x6a09e667f3bcc908;
				this.nameInstance = 0xbb67ae8584caa73b;
				this.lineHeader = 0x3c6ef372fe94f82b;
				this.outputID = 0xa54ff53a5f1d36f1;
				this.containerSet = 0x510e527fade682d1;
				this.activeVariable = 0x9b05688c2b3e6c1f;
				this.currentQuery = 0x1f83d9abfb41bd6b;
				this.colorMap = 0x5be0cd19137e2179;
			}
		}

		/// <summary>
		/// Processes one 1024 bit block.
		/// </summary>
		private void ProcessBlock()
		{
			// Same carry as in UncheckResource; it keeps byteCountLow below 2^61 across long
			// inputs, so the later shift by 3 cannot overflow.
			if (this.byteCountLow > 0x1FFFFFFFFFFFFFFFL)
			{
				this.byteCountHigh += (this.byteCountLow >> 61);
				this.byteCountLow &= 0x1FFFFFFFFFFFFFFFL;
			}

			int i;
			// Expands 16 input words into the 80-word message schedule, all modulo 2^64. Each word
			// is sigma1 of word i-2, plus word i-7, plus sigma0 of word i-15, plus word i-16.
			// Sigma1 rotates right by 19 and 61 (written as left rotations by 45 and 3) and shifts
			// right by 6; sigma0 rotates right by 1 and 8 and shifts right by 7.
			for (i = 16; i <= 79; i++)
				this.words[i] = ((((((this.words[i - 2] << 45) | (this.words[i - 2] >> 19)) ^ ((this.words[i - 2] << 3) | (this.words[i - 2] >> 61)) ^ (this.words[i - 2] >> 6)))) +
					this.words[i - 7] + (((((this.words[i - 15] << 63) | (this.words[i - 15] >> 1)) ^ ((this.words[i - 15] << 56) | (this.words[i - 15] >> 8)) ^ (this.words[i - 15] >> 7)))) + this.words[i - 16]);

			// The working variables start from the current chaining values.
			var aa = this.nextUri;
			var bb = this.nameInstance;
			var cc = this.lineHeader;
			var dd = this.outputID;
			var ee = this.containerSet;
			var ff = this.activeVariable;
			var gg = this.currentQuery;
			var hh = this.colorMap;

			var y = 0;
			var j = 0;
			
			// Ten passes of eight rounds give the 80 rounds, and each pass consumes eight schedule
			// words and round constants through y. Instead of shifting the eight variables every
			// round, the statements rotate which variable plays each role, so after eight rounds
			// the roles line up again.
			while (j < 10)
			{
				// One round: hh gains Sigma1(ee) (rotate right by 14, 18 and 41), Ch(ee, ff, gg),
				// a round constant and a schedule word, and that sum is added into dd. Sigma0(aa)
				// (rotate right by 28, 34 and 39) plus Maj(aa, bb, cc) then finish the new hh. The
				// seven statement groups that follow repeat this with the roles shifted by one.
				hh += (((ee << 50) | (ee >> 14)) ^ ((ee << 46) | (ee >> 18)) ^ ((ee << 23) | (ee >> 41))) + ((ee & ff) ^ ((~ee) & gg)) + EmulatorScope.roundConstants[y] + this.words[y++];
				dd += hh;
				hh += (((aa << 36) | (aa >> 28)) ^ ((aa << 30) | (aa >> 34)) ^ ((aa << 25) | (aa >> 39))) + ((aa & bb) ^ (aa & cc) ^ (bb & cc));
				gg += (((dd << 50) | (dd >> 14)) ^ ((dd << 46) | (dd >> 18)) ^ ((dd << 23) | (dd >> 41))) + ((dd & ee) ^ ((~dd) & ff)) + EmulatorScope.roundConstants[y] + this.words[y++];
				cc += gg;
				gg += (((hh << 36) | (hh >> 28)) ^ ((hh << 30) | (hh >> 34)) ^ ((hh << 25) | (hh >> 39))) + ((hh & aa) ^ (hh & bb) ^ (aa & bb));
				ff += (((cc << 50) | (cc >> 14)) ^ ((cc << 46) | (cc >> 18)) ^ ((cc << 23) | (cc >> 41))) + ((cc & dd) ^ ((~cc) & ee)) + EmulatorScope.roundConstants[y] + this.words[y++];
				bb += ff;
				ff += (((gg << 36) | (gg >> 28)) ^ ((gg << 30) | (gg >> 34)) ^ ((gg << 25) | (gg >> 39))) + ((gg & hh) ^ (gg & aa) ^ (hh & aa));
				ee += (((bb << 50) | (bb >> 14)) ^ ((bb << 46) | (bb >> 18)) ^ ((bb << 23) | (bb >> 41))) + ((bb & cc) ^ ((~bb) & dd)) + EmulatorScope.roundConstants[y] + this.words[y++];
				aa += ee;
				ee += (((ff << 36) | (ff >> 28)) ^ ((ff << 30) | (ff >> 34)) ^ ((ff << 25) | (ff >> 39))) + ((ff & gg) ^ (ff & hh) ^ (gg & hh));
				dd += (((aa << 50) | (aa >> 14)) ^ ((aa << 46) | (aa >> 18)) ^ ((aa << 23) | (aa >> 41))) + ((aa & bb) ^ ((~aa) & cc)) + EmulatorScope.roundConstants[y] + this.words[y++];
				hh += dd;
				dd += (((ee << 36) | (ee >> 28)) ^ ((ee << 30) | (ee >> 34)) ^ ((ee << 25) | (ee >> 39))) + ((ee & ff) ^ (ee & gg) ^ (ff & gg));
				cc += (((hh << 50) | (hh >> 14)) ^ ((hh << 46) | (hh >> 18)) ^ ((hh << 23) | (hh >> 41))) + ((hh & aa) ^ ((~hh) & bb)) + EmulatorScope.roundConstants[y] + this.words[y++];
				gg += cc;
				cc += (((dd << 36) | (dd >> 28)) ^ ((dd << 30) | (dd >> 34)) ^ ((dd << 25) | (dd >> 39))) + ((dd & ee) ^ (dd & ff) ^ (ee & ff));
				bb += (((gg << 50) | (gg >> 14)) ^ ((gg << 46) | (gg >> 18)) ^ ((gg << 23) | (gg >> 41))) + ((gg & hh) ^ ((~gg) & aa)) + EmulatorScope.roundConstants[y] + this.words[y++];
				ff += bb;
				bb += (((cc << 36) | (cc >> 28)) ^ ((cc << 30) | (cc >> 34)) ^ ((cc << 25) | (cc >> 39))) + ((cc & dd) ^ (cc & ee) ^ (dd & ee));
				aa += (((ff << 50) | (ff >> 14)) ^ ((ff << 46) | (ff >> 18)) ^ ((ff << 23) | (ff >> 41))) + ((ff & gg) ^ ((~ff) & hh)) + EmulatorScope.roundConstants[y] + this.words[y++];
				ee += aa;
				aa += (((bb << 36) | (bb >> 28)) ^ ((bb << 30) | (bb >> 34)) ^ ((bb << 25) | (bb >> 39))) + ((bb & cc) ^ (bb & dd) ^ (cc & dd));
				j++;
			}

			// Feed-forward: the block result is added into the chaining values modulo 2^64.
			this.nextUri += aa;
			this.nameInstance += bb;
			this.lineHeader += cc;
			this.outputID += dd;
			this.containerSet += ee;
			this.activeVariable += ff;
			this.currentQuery += gg;
			this.colorMap += hh;

			// Only words 0 to 15 are cleared, because schedule entries 16 to 79 are fully
			// recomputed for each block. UncheckResource relies on these zeros for padding.
			this.wordOffset = 0;
			Array.Clear(this.words, 0, 16);
		}

		#region Internal Methods

		/// <summary>
		/// Finalizes the operations.
		/// </summary>
		/// <param name="output">The output buffer.</param>
		/// <param name="index">The index.</param>
        internal void ViewMemory(byte[] output, int index)
		{
			// Padding must come first, so the final block, length included, is folded into the
			// chaining values before they are read.
			this.UncheckResource();
            this.ShowControl(this.nextUri, output, index);
            this.ShowControl(this.nameInstance, output, index + 8);
            this.ShowControl(this.lineHeader, output, index + 16);
            this.ShowControl(this.outputID, output, index + 24);
            this.ShowControl(this.containerSet, output, index + 32);
            this.ShowControl(this.activeVariable, output, index + 40);

			// SHA-384 drops the last two chaining values, so output needs 48 bytes from index;
			// SHA-512 needs 64.
			if (this.idCount == 512)
			{
                this.ShowControl(this.currentQuery, output, index + 48);
                this.ShowControl(this.colorMap, output, index + 56);
			}

			// Resetting here lets the instance hash another message without constructing a new
			// one.
			this.LoadPath();
		}


		#endregion

		#region Variables

		/// <summary>
		/// Digest size in bits, 384 or 512.
		/// </summary>
		protected int idCount;
		private byte[] wordBuffer;
		/// <summary>
		/// Bytes pending in wordBuffer, 0 to 7 between calls.
		/// </summary>
		private int wordBufferOffset;
		/// <summary>
		/// Total input bytes so far, kept below 2^61 by the carry into byteCountHigh.
		/// </summary>
		private long byteCountLow;
		private long byteCountHigh;
		/// <summary>
		/// The eight 64-bit chaining values, in the order they are written to the digest.
		/// </summary>
		internal ulong nextUri;
		internal ulong nameInstance;
		internal ulong lineHeader;
		internal ulong outputID;
		internal ulong containerSet;
		internal ulong activeVariable;
		internal ulong currentQuery;
		internal ulong colorMap;
		/// <summary>
		/// Next free slot among the first 16 entries of words.
		/// </summary>
		private int wordOffset;
		/// <summary>
		/// 80 entries: 16 input words plus 64 schedule words computed in ProcessBlock.
		/// </summary>
		private ulong[] words = new ulong[80];

		/// <summary>
		/// Standard SHA-512 round constants, one per round, shared by both digest sizes.
		/// </summary>
		private static readonly ulong[] roundConstants = new ulong[80] 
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
	}
}
