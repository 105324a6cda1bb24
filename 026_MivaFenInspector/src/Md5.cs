namespace MivaFen.Inspector
{
    using System;

    /// <summary>
    /// Incremental digest over byte data. The structure matches MD5: a four-word chaining state, a
    /// 64-bit bit counter held as two words, and a 64-byte staging block. One instance holds
    /// mutable state, so it must not be shared across threads during a call.
    /// </summary>
    internal class Md5
    {
        #region Static fields

        /// <summary>
        /// Shared, read-only padding source. It is a single 0x80 marker byte followed by zeros, and
        /// is fed as a prefix of the needed length.
        /// </summary>
        private static Byte[] paddingBytes;

        #endregion

        #region Fields

        private Byte[] hash;

        /// <summary>
        /// Chaining state A, B, C, D. It must hold these exact start values before the first block
        /// of every message.
        /// </summary>
        private UInt32[] state = new UInt32[4] { 1732584193, 4023233417U, 2562383102U, 271733878 };

        /// <summary>
        /// Message length in bits, low word first. The second word takes the carry and the high
        /// bits of the length.
        /// </summary>
        private UInt32[] bitCount = new UInt32[2] { 0, 0 };

        /// <summary>
        /// Staging area for input bytes that do not yet fill a whole 64-byte block.
        /// </summary>
        private Byte[] blockBuffer = new Byte[64];

        #endregion

        #region Constructors

        static Md5()
        {
            Byte[] padding = new Byte[64];
            padding[0] = (Byte)128;
            paddingBytes = padding;
        }

        internal Md5()
        {
            // Start from the initial state, so a fresh instance can digest without an explicit
            // reset.
            this.Reset();
        }

        #endregion

        #region Properties

        internal Boolean ResolveNetwork
        {
            get
            {
                return true;
            }
        }

        internal Boolean ViewVector
        {
            get
            {
                return true;
            }
        }

        internal Byte[] Hash
        {
            get
            {
                return this.hash;
            }
        }

        /// <summary>
        /// Digest length in bytes.
        /// </summary>
        internal Int32 DigestLength
        {
            get
            {
                return 16;
            }
        }

        internal Int32 ChangeDomain
        {
            get
            {
                return 20;
            }
        }

        /// <summary>
        /// Block length in bytes that the compression step consumes.
        /// </summary>
        internal Int32 BlockLength
        {
            get
            {
                return 64;
            }
        }

        #endregion

        #region Methods

        internal void Initialize()
        {
            this.Reset();
        }

        internal Byte[] ComputeHash(Byte[] activeAlpha)
        {
            return ComputeHash(activeAlpha, 0, activeAlpha.Length);
        }

        /// <summary>
        /// Resets before hashing, so each call covers only the given range and no earlier input
        /// leaks in. The result is also kept for Hash.
        /// </summary>
        internal Byte[] ComputeHash(Byte[] activeAlpha, Int32 lastDatabaseAgent, Int32 currentDefinition)
        {
            this.Reset();

            this.HashCore(activeAlpha, lastDatabaseAgent, currentDefinition);

            this.hash = this.HashFinal();

            return this.hash;
        }

        private static UInt32 F(UInt32 charSource, UInt32 inputReferenceVar, UInt32 pendingConflict)
        {
            // Round-one mixer: for each bit, selects the second value where the first is 1,
            // otherwise the third.
            return (charSource & inputReferenceVar) | (~charSource & pendingConflict);
        }

        private static UInt32 G(UInt32 charSource, UInt32 inputReferenceVar, UInt32 pendingConflict)
        {
            // Round-two mixer: selects the first value where the third is 1, otherwise the second.
            return (charSource & pendingConflict) | (inputReferenceVar & ~pendingConflict);
        }

        private static UInt32 H(UInt32 charSource, UInt32 inputReferenceVar, UInt32 pendingConflict)
        {
            return charSource ^ inputReferenceVar ^ pendingConflict;
        }

        private static UInt32 I(UInt32 charSource, UInt32 inputReferenceVar, UInt32 pendingConflict)
        {
            return inputReferenceVar ^ (charSource | ~pendingConflict);
        }

        private static UInt32 RotateLeft(UInt32 charSource, Byte inputReferenceVar)
        {
            // 32-bit rotate left. Masking the count keeps it in 0..31. A count of 0 would shift
            // right by 32, but the schedule below never passes 0.
            return (charSource << (inputReferenceVar & 31)) | (charSource >> (32 - (inputReferenceVar & 31)));
        }

        /// <summary>
        /// One step: add the mixer, the message word and the constant, rotate, then add the
        /// neighbouring word. All additions wrap modulo 2^32, which the algorithm relies on.
        /// </summary>
        private static void FF(ref UInt32 charSource, UInt32 inputReferenceVar, UInt32 pendingConflict, UInt32 selectedHandler, UInt32 appliedPropertyName, Byte resourcecheckVar, UInt32 cellValue)
        {
            charSource = charSource + (F(inputReferenceVar, pendingConflict, selectedHandler) + appliedPropertyName + cellValue);
            charSource = RotateLeft(charSource, resourcecheckVar);
            charSource = charSource + inputReferenceVar;
        }

        private static void GG(ref UInt32 charSource, UInt32 inputReferenceVar, UInt32 pendingConflict, UInt32 selectedHandler, UInt32 appliedPropertyName, Byte resourcecheckVar, UInt32 cellValue)
        {
            charSource = charSource + (G(inputReferenceVar, pendingConflict, selectedHandler) + appliedPropertyName + cellValue);
            charSource = RotateLeft(charSource, resourcecheckVar);
            charSource = charSource + inputReferenceVar;
        }

        private static void HH(ref UInt32 charSource, UInt32 inputReferenceVar, UInt32 pendingConflict, UInt32 selectedHandler, UInt32 appliedPropertyName, Byte resourcecheckVar, UInt32 cellValue)
        {
            charSource = charSource + (H(inputReferenceVar, pendingConflict, selectedHandler) + appliedPropertyName + cellValue);
            charSource = RotateLeft(charSource, resourcecheckVar);
            charSource = charSource + inputReferenceVar;
        }

        private static void II(ref UInt32 charSource, UInt32 inputReferenceVar, UInt32 pendingConflict, UInt32 selectedHandler, UInt32 appliedPropertyName, Byte resourcecheckVar, UInt32 cellValue)
        {
            charSource = charSource + (I(inputReferenceVar, pendingConflict, selectedHandler) + appliedPropertyName + cellValue);
            charSource = RotateLeft(charSource, resourcecheckVar);
            charSource = charSource + inputReferenceVar;
        }

        internal void Reset()
        {
            this.bitCount[0] = (UInt32)0;
            this.bitCount[1] = (UInt32)0;

            this.state[0] = (UInt32)1732584193;
            this.state[1] = (UInt32)4023233417UL;
            this.state[2] = (UInt32)2562383102UL;
            this.state[3] = (UInt32)271733878;
        }

        private void HashCore(Byte[] activeAlpha, Int32 lastDatabaseAgent, Int32 currentDefinition)
        {
            // Bytes already staged equal the bit count divided by 8, modulo 64. This must be read
            // before the count is advanced.
            Int32 bufferIndex = (Int32)((this.bitCount[0] >> 3) & 63);

            this.bitCount[0] = (UInt32)(this.bitCount[0] + ((currentDefinition - lastDatabaseAgent) << 3));

            // Unsigned wrap-around shows a carry out of the low word. For example, 0xFFFFFFF8 + 16
            // wraps to 8, which is less than 16, so the high word gains 1.
            if (this.bitCount[0] < ((currentDefinition - lastDatabaseAgent) << 3))
            {
                this.bitCount[1] = this.bitCount[1] + 1;
            }

            // Bits of the byte count that no longer fit after the multiply by 8 go into the high
            // word.
            this.bitCount[1] = (UInt32)(this.bitCount[1] + ((currentDefinition - lastDatabaseAgent) >> 29));

            Int32 partLength = 64 - bufferIndex;

            Int32 offset;

            // Enough input to complete the staged block. Top it up, compress it, then compress
            // whole 64-byte blocks straight from the input without copying.
            if ((currentDefinition - lastDatabaseAgent >= partLength))
            {
                CopyBytes(this.blockBuffer, bufferIndex, activeAlpha, lastDatabaseAgent, partLength);

                this.Transform(this.blockBuffer, 0);

                // Stops while fewer than 64 bytes remain. The tail is staged for the next call or
                // for the padding step.
                for (offset = partLength; offset + 63 < currentDefinition - lastDatabaseAgent; offset = offset + 64)
                {
                    this.Transform(activeAlpha, lastDatabaseAgent + offset);
                }

                bufferIndex = 0;
            }
            else
            {
                offset = 0;
            }

            // Stage whatever is left. With 10 bytes already staged and 70 new bytes, 54 complete
            // the block and 16 are staged here.
            CopyBytes(this.blockBuffer, bufferIndex, activeAlpha, lastDatabaseAgent + offset, currentDefinition - lastDatabaseAgent - offset);
        }

        private Byte[] HashFinal()
        {
            Byte[] buffer = new Byte[16];
            Byte[] buffer1 = new Byte[8];

            Encode(buffer1, 0, this.bitCount, 0, 8);

            // Staged byte count taken before padding. The length is captured in buffer1 first,
            // because padding advances the count.
            Int32 bufferIndex = (Int32)((this.bitCount[0] >> 3) & 63);

            // Pad so that 56 bytes of the block are filled, leaving 8 for the length. At 55
            // staged, one byte is added. At 56, the pad is 64 bytes and the padding spills into a
            // new block.
            Int32 paddingLength = (bufferIndex < 56 ? 56 - bufferIndex : 120 - bufferIndex);

            this.HashCore(Md5.paddingBytes, 0, paddingLength);
            this.HashCore(buffer1, 0, 8);
            Encode(buffer, 0, this.state, 0, 16);

            // Clear the state after finishing so that leftover state cannot carry into a later
            // use.
            this.bitCount[0] = (UInt32)0;
            this.bitCount[1] = (UInt32)0;

            this.state[0] = (UInt32)1732584193;
            this.state[1] = (UInt32)4023233417UL;
            this.state[2] = (UInt32)2562383102UL;
            this.state[3] = (UInt32)271733878;

            return buffer;
        }

        /// <summary>
        /// Compresses one 64-byte block read from the given offset into the chaining state.
        /// </summary>
        private void Transform(Byte[] activeAlpha, Int32 lastDatabaseAgent)
        {
            UInt32 index1 = this.state[0];
            UInt32 index2 = this.state[1];
            UInt32 index3 = this.state[2];
            UInt32 index4 = this.state[3];

            UInt32[] buffer = new UInt32[16];

            // Message words are read little-endian.
            Decode(buffer, 0, activeAlpha, lastDatabaseAgent, 64);

            // Sixty-four steps in four rounds of 16. The word order, shift amounts and constants
            // must stay exactly as they are, or the digest changes.
            FF(ref index1, index2, index3, index4, buffer[0], 7, 3614090360U);
            FF(ref index4, index1, index2, index3, buffer[1], 12, 3905402710U);
            FF(ref index3, index4, index1, index2, buffer[2], 17, 606105819);
            FF(ref index2, index3, index4, index1, buffer[3], 22, 3250441966U);
            FF(ref index1, index2, index3, index4, buffer[4], 7, 4118548399U);
            FF(ref index4, index1, index2, index3, buffer[5], 12, 1200080426);
            FF(ref index3, index4, index1, index2, buffer[6], 17, 2821735955U);
            FF(ref index2, index3, index4, index1, buffer[7], 22, 4249261313U);
            FF(ref index1, index2, index3, index4, buffer[8], 7, 1770035416);
            FF(ref index4, index1, index2, index3, buffer[9], 12, 2336552879U);
            FF(ref index3, index4, index1, index2, buffer[10], 17, 4294925233U);
            FF(ref index2, index3, index4, index1, buffer[11], 22, 2304563134U);
            FF(ref index1, index2, index3, index4, buffer[12], 7, 1804603682);
            FF(ref index4, index1, index2, index3, buffer[13], 12, 4254626195U);
            FF(ref index3, index4, index1, index2, buffer[14], 17, 2792965006U);
            FF(ref index2, index3, index4, index1, buffer[15], 22, 1236535329);
            GG(ref index1, index2, index3, index4, buffer[1], 5, 4129170786U);
            GG(ref index4, index1, index2, index3, buffer[6], 9, 3225465664U);
            GG(ref index3, index4, index1, index2, buffer[11], 14, 643717713);
            GG(ref index2, index3, index4, index1, buffer[0], 20, 3921069994U);
            GG(ref index1, index2, index3, index4, buffer[5], 5, 3593408605U);
            GG(ref index4, index1, index2, index3, buffer[10], 9, 38016083);
            GG(ref index3, index4, index1, index2, buffer[15], 14, 3634488961U);
            GG(ref index2, index3, index4, index1, buffer[4], 20, 3889429448U);
            GG(ref index1, index2, index3, index4, buffer[9], 5, 568446438);
            GG(ref index4, index1, index2, index3, buffer[14], 9, 3275163606U);
            GG(ref index3, index4, index1, index2, buffer[3], 14, 4107603335U);
            GG(ref index2, index3, index4, index1, buffer[8], 20, 1163531501);
            GG(ref index1, index2, index3, index4, buffer[13], 5, 2850285829U);
            GG(ref index4, index1, index2, index3, buffer[2], 9, 4243563512U);
            GG(ref index3, index4, index1, index2, buffer[7], 14, 1735328473);
            GG(ref index2, index3, index4, index1, buffer[12], 20, 2368359562U);
            HH(ref index1, index2, index3, index4, buffer[5], 4, 4294588738U);
            HH(ref index4, index1, index2, index3, buffer[8], 11, 2272392833U);
            HH(ref index3, index4, index1, index2, buffer[11], 16, 1839030562);
            HH(ref index2, index3, index4, index1, buffer[14], 23, 4259657740U);
            HH(ref index1, index2, index3, index4, buffer[1], 4, 2763975236U);
            HH(ref index4, index1, index2, index3, buffer[4], 11, 1272893353);
            HH(ref index3, index4, index1, index2, buffer[7], 16, 4139469664U);
            HH(ref index2, index3, index4, index1, buffer[10], 23, 3200236656U);
            HH(ref index1, index2, index3, index4, buffer[13], 4, 681279174);
            HH(ref index4, index1, index2, index3, buffer[0], 11, 3936430074U);
            HH(ref index3, index4, index1, index2, buffer[3], 16, 3572445317U);
            HH(ref index2, index3, index4, index1, buffer[6], 23, 76029189);
            HH(ref index1, index2, index3, index4, buffer[9], 4, 3654602809U);
            HH(ref index4, index1, index2, index3, buffer[12], 11, 3873151461U);
            HH(ref index3, index4, index1, index2, buffer[15], 16, 530742520);
            HH(ref index2, index3, index4, index1, buffer[2], 23, 3299628645U);
            II(ref index1, index2, index3, index4, buffer[0], 6, 4096336452U);
            II(ref index4, index1, index2, index3, buffer[7], 10, 1126891415);
            II(ref index3, index4, index1, index2, buffer[14], 15, 2878612391U);
            II(ref index2, index3, index4, index1, buffer[5], 21, 4237533241U);
            II(ref index1, index2, index3, index4, buffer[12], 6, 1700485571);
            II(ref index4, index1, index2, index3, buffer[3], 10, 2399980690U);
            II(ref index3, index4, index1, index2, buffer[10], 15, 4293915773U);
            II(ref index2, index3, index4, index1, buffer[1], 21, 2240044497U);
            II(ref index1, index2, index3, index4, buffer[8], 6, 1873313359);
            II(ref index4, index1, index2, index3, buffer[15], 10, 4264355552U);
            II(ref index3, index4, index1, index2, buffer[6], 15, 2734768916U);
            II(ref index2, index3, index4, index1, buffer[13], 21, 1309151649);
            II(ref index1, index2, index3, index4, buffer[4], 6, 4149444226U);
            II(ref index4, index1, index2, index3, buffer[11], 10, 3174756917U);
            II(ref index3, index4, index1, index2, buffer[2], 15, 718787259);
            II(ref index2, index3, index4, index1, buffer[9], 21, 3951481745U);

            // Add the block result to the previous state. This feed-forward chains the blocks
            // together.
            this.state[0] = this.state[0] + index1;
            this.state[1] = this.state[1] + index2;
            this.state[2] = this.state[2] + index3;
            this.state[3] = this.state[3] + index4;

            for (Int32 i = 0; i < buffer.Length; i = i + 16)
            {
                buffer[i] = (UInt32)0;
            }
        }

        private static void Encode(Byte[] activeAlpha, Int32 lastDatabaseAgent, UInt32[] currentDefinition, Int32 fileService, Int32 loadedScheme)
        {
            // Writes words as little-endian bytes. The length is given in bytes and is expected to
            // be a multiple of 4.
            for (Int32 end = lastDatabaseAgent + loadedScheme, wordIndex = fileService, byteIndex = lastDatabaseAgent; byteIndex < end; wordIndex = wordIndex + 1, byteIndex = byteIndex + 4)
            {
                activeAlpha[byteIndex] = (Byte)(currentDefinition[wordIndex] & 255);
                activeAlpha[byteIndex + 1] = (Byte)((currentDefinition[wordIndex] >> 8) & 255);
                activeAlpha[byteIndex + 2] = (Byte)((currentDefinition[wordIndex] >> 16) & 255);
                activeAlpha[byteIndex + 3] = (Byte)((currentDefinition[wordIndex] >> 24) & 255);
            }
        }

        private static void Decode(UInt32[] activeAlpha, Int32 lastDatabaseAgent, Byte[] currentDefinition, Int32 fileService, Int32 loadedScheme)
        {
            // Inverse of Encode. It reads four bytes per word, least significant byte first.
            for (Int32 end = fileService + loadedScheme, wordIndex = lastDatabaseAgent, byteIndex = fileService; byteIndex < end; wordIndex = wordIndex + 1, byteIndex = byteIndex + 4)
            {
                activeAlpha[wordIndex] = (UInt32)currentDefinition[byteIndex] | (UInt32)((UInt32)currentDefinition[byteIndex + 1] << 8) | (UInt32)((UInt32)currentDefinition[byteIndex + 2] << 16) | (UInt32)((UInt32)currentDefinition[byteIndex + 3] << 24);
            }
        }

        private static void CopyBytes(Byte[] activeAlpha, Int32 lastDatabaseAgent, Byte[] currentDefinition, Int32 fileService, Int32 loadedScheme)
        {
            for (Int32 end = fileService + loadedScheme, sourceIndex = fileService, targetIndex = lastDatabaseAgent; sourceIndex < end; sourceIndex = sourceIndex + 1, targetIndex = targetIndex + 1)
            {
                activeAlpha[targetIndex] = currentDefinition[sourceIndex];
            }
        }

        #endregion
    }
}
