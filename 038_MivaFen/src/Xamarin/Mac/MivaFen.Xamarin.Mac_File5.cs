/*
 * Computes a 32-byte digest by the SHA-256 scheme. PrintMemory resets the state and feeds the
 * bytes through Update. DoFinal then pads the message, appends its bit length and writes h1 to h8
 * out big-endian. Bytes gather four at a time into words, sixteen words make a block, and
 * ProcessBlock folds each full block into h1 to h8. Because PrintMemory starts with Reset, each
 * call hashes its own input only, but calls running at the same time on one instance share these
 * fields.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    class DeviceInvoker : ReferenceEventArgs
    {
        const int digestLength = 32;
        readonly static uint[] roundConstants = {
        0x428A2F98,0x71374491,0xB5C0FBCF,0xE9B5DBA5,0x3956C25B,0x59F111F1,
        0x923F82A4,0xAB1C5ED5,0xD807AA98,0x12835B01,0x243185BE,0x550C7DC3,
        0x72BE5D74,0x80DEB1FE,0x9BDC06A7,0xC19BF174,0xE49B69C1,0xEFBE4786,
        0x0FC19DC6,0x240CA1CC,0x2DE92C6F,0x4A7484AA,0x5CB0A9DC,0x76F988DA,
        0x983E5152,0xA831C66D,0xB00327C8,0xBF597FC7,0xC6E00BF3,0xD5A79147,
        0x06CA6351,0x14292967,0x27B70A85,0x2E1B2138,0x4D2C6DFC,0x53380D13,
        0x650A7354,0x766A0ABB,0x81C2C92E,0x92722C85,0xA2BFE8A1,0xA81A664B,
        0xC24B8B70,0xC76C51A3,0xD192E819,0xD6990624,0xF40E3585,0x106AA070,
        0x19A4C116,0x1E376C08,0x2748774C,0x34B0BCB5,0x391C0CB3,0x4ED8AA4A,
        0x5B9CCA4F,0x682E6FF3,0x748F82EE,0x78A5636F,0x84C87814,0x8CC70208,
        0x90BEFFFA,0xA4506CEB,0xBEF9A3F7,0xC67178F2};

        PerceptionInvoker standardInvoker;

        uint h1;
        uint h2;
        uint h3;
        uint h4;
        uint h5;
        uint h6;
        uint h7;
        uint h8;

        /// <summary>
        /// This is the message schedule. Slots 0 to 15 hold the block's input words, and
        /// ProcessBlock derives slots 16 to 63 from them.
        /// </summary>
        uint[] words;

        /// <summary>
        /// Counts the words placed into the current block; reaching 16 triggers ProcessBlock.
        /// </summary>
        int wordOffset;

        /// <summary>
        /// wordBuffer holds the bytes of a partly filled word, and wordBufferOffset says how many
        /// it holds. byteCount totals the message bytes for the length field.
        /// </summary>
        byte[] wordBuffer;
        int wordBufferOffset;
        long byteCount;

        internal DeviceInvoker()
        {
            Reset();
        }

        private void Reset()
        {
            // New arrays on each reset drop any bytes or words left over from an earlier message.
            wordBuffer = new byte[4];
            words = new uint[64];

            h1 = 0x6A09E667;
            h2 = 0xBB67AE85;
            h3 = 0x3C6EF372;
            h4 = 0xA54FF53A;
            h5 = 0x510E527F;
            h6 = 0x9B05688C;
            h7 = 0x1F83D9AB;
            h8 = 0x5BE0CD19;
            wordOffset = 0;
            wordBufferOffset = 0;
            byteCount = 0;
        }

        internal override byte[] PrintMemory(byte[] input, int inputOffset, int inputCount)
        {
            byte[] output = new byte[digestLength];

            Reset();

            Update(input, inputOffset, inputCount);

            int got = DoFinal(output, 0);

            return output;
        }

        private uint ReadUInt32(byte[] input, int offset)
        {
            // Reads big-endian, so bytes 0x12 0x34 0x56 0x78 give 0x12345678.
            return ((uint)(input[offset] << 24)) | ((uint)(input[offset + 1] << 16)) | ((uint)(input[offset + 2] << 8)) | ((uint)(input[offset + 3]));
        }

        internal void WriteUInt32(uint value, byte[] target, int offset)
        {
            target[offset] = (byte)(value >> 24);
            target[offset + 1] = (byte)(value >> 16);
            target[offset + 2] = (byte)(value >> 8);
            target[offset + 3] = (byte)(value);
        }

        private void Update(byte value)
        {
            wordBuffer[wordBufferOffset++] = value;

            if (wordBufferOffset == wordBuffer.Length)
            {
                ProcessWord(wordBuffer, 0);

                wordBufferOffset = 0;
            }

            byteCount++;
        }

        /// <summary>
        /// Works in three phases: it tops up a partly filled word byte by byte, takes whole words
        /// straight from the input, then buffers the tail. The middle loop stops once four bytes or
        /// fewer remain, so an exact final word also goes through the byte path. For 10 bytes with
        /// an empty buffer, the middle loop takes 8 bytes and the last 2 wait in wordBuffer.
        /// </summary>
        private void Update(byte[] input, int offset, int count)
        {
            while ((wordBufferOffset != 0) && (count > 0))
            {
                Update(input[offset]);

                offset++;
                count--;
            }

            while (count > wordBuffer.Length)
            {
                ProcessWord(input, offset);

                offset += wordBuffer.Length;
                count -= wordBuffer.Length;
                byteCount += wordBuffer.Length;
            }

            while (count > 0)
            {
                Update(input[offset]);

                offset++;
                count--;
            }
        }

        private void Finish()
        {
            // The length is captured before padding, because Update(0x80) and the zero bytes also
            // raise byteCount.
            long bitLength = byteCount << 3;

            // The 0x80 marker and the zero bytes only complete the current word. The later words
            // of the block are already zero because ProcessBlock clears words 0 to 15 after each
            // block.
            Update(0x80);

            while (wordBufferOffset != 0) Update(0);

            ProcessLength(bitLength);

            ProcessBlock();
        }

        private void ProcessWord(byte[] input, int offset)
        {
            words[wordOffset] = ReadUInt32(input, offset);

            if (++wordOffset == 16) ProcessBlock();
        }

        private void ProcessLength(long bitLength)
        {
            // The 64-bit length needs words 14 and 15. If padding has already reached word 15,
            // that block is processed first and the length goes into a new zeroed block. For
            // example, a 56-byte message fills words 0 to 13 and the marker word brings wordOffset
            // to 15, so an extra block is needed.
            if (wordOffset > 14) ProcessBlock();

            // digestLength is 32, so this shift takes the high 32 bits of the bit count.
            words[14] = (uint)(bitLength >> digestLength);
            words[15] = (uint)bitLength;
        }

        private int DoFinal(byte[] output, int outputOffset)
        {
            Finish();

            WriteUInt32(h1, output, outputOffset);
            WriteUInt32(h2, output, outputOffset + 4);
            WriteUInt32(h3, output, outputOffset + 8);
            WriteUInt32(h4, output, outputOffset + 12);
            WriteUInt32(h5, output, outputOffset + 16);
            WriteUInt32(h6, output, outputOffset + 20);
            WriteUInt32(h7, output, outputOffset + 24);
            WriteUInt32(h8, output, outputOffset + 28);

            return digestLength;
        }

        private void ProcessBlock()
        {
            // Expands the 16 input words to 64 using the two small sigma functions.
            for (int j = 16; j <= 63; j++) words[j] = SmallSigma1(words[j - 2]) + words[j - 7] + SmallSigma0(words[j - 15]) + words[j - 16];

            uint a = h1;
            uint b = h2;
            uint c = h3;
            uint d = h4;
            uint e = h5;
            uint f = h6;
            uint g = h7;
            uint h = h8;

            int i = 0;

            // Eight passes of eight rounds give 64 rounds. Instead of shifting a to h after each
            // round, each line rotates which variable plays each role, and after the eighth line
            // the roles are back in place.
            for (int j = 0; j < 8; j++)
            {
                h += Sum1Choose(e, f, g) + roundConstants[i] + words[i]; d += h; h += Sum0Majority(a, b, c); i++;
                g += Sum1Choose(d, e, f) + roundConstants[i] + words[i]; c += g; g += Sum0Majority(h, a, b); i++;
                f += Sum1Choose(c, d, e) + roundConstants[i] + words[i]; b += f; f += Sum0Majority(g, h, a); i++;
                e += Sum1Choose(b, c, d) + roundConstants[i] + words[i]; a += e; e += Sum0Majority(f, g, h); i++;
                d += Sum1Choose(a, b, c) + roundConstants[i] + words[i]; h += d; d += Sum0Majority(e, f, g); i++;
                c += Sum1Choose(h, a, b) + roundConstants[i] + words[i]; g += c; c += Sum0Majority(d, e, f); i++;
                b += Sum1Choose(g, h, a) + roundConstants[i] + words[i]; f += b; b += Sum0Majority(c, d, e); i++;
                a += Sum1Choose(f, g, h) + roundConstants[i] + words[i]; e += a; a += Sum0Majority(b, c, d); i++;
            }

            h1 += a;
            h2 += b;
            h3 += c;
            h4 += d;
            h5 += e;
            h6 += f;
            h7 += g;
            h8 += h;

            wordOffset = 0;

            // Clearing the input slots keeps the padding in Finish from picking up words of the
            // previous block.
            Array.Clear(words, 0, 16);
        }

        private static uint Sum1Choose(uint x, uint y, uint z)
        {
            // Combines rotations of x by 6, 11 and 25 with the choose function, where each bit of
            // x selects the matching bit of y or z.
            return (((x >> 6) | (x << 26)) ^ ((x >> 11) | (x << 21)) ^ ((x >> 25) | (x << 7))) + ((x & y) ^ (~x & z));
        }

        private static uint Sum0Majority(uint x, uint y, uint z)
        {
            // Combines rotations of x by 2, 13 and 22 with the bitwise majority of the three
            // inputs.
            return (((x >> 2) | (x << 30)) ^ ((x >> 13) | (x << 19)) ^ ((x >> 22) | (x << 10))) + ((x & y) ^ (x & z) ^ (y & z));
        }

        private static uint SmallSigma0(uint x)
        {
            return ((x >> 7) | (x << 25)) ^ ((x >> 18) | (x << 14)) ^ (x >> 3);
        }

        private static uint SmallSigma1(uint x)
        {
            return ((x >> 17) | (x << 15)) ^ ((x >> 19) | (x << 13)) ^ (x >> 10);
        }
    }
}
