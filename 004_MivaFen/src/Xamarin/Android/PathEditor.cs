/*
 * Computes a SHA-256 digest of a byte range. ResolveImage resets the state and feeds the bytes
 * through Update, which packs them into big-endian 32-bit words and compresses each full 16-word
 * block. DoFinal then pads the message, appends its bit length and writes the eight state words as
 * 32 output bytes. Each call starts from a fresh state, so one instance can hash many inputs in
 * turn. Because the fields are shared across calls, calls must not overlap.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    internal class PathEditor : VectorDesigner
    {
        /// <summary>
        /// Eight 32-bit state words give 32 bytes of output.
        /// </summary>
        private const int DigestLength = 32;        
        private static readonly UInt32[] roundConstants = new UInt32[]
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
            0x90BEFFFA, 0xA4506CEB, 0xBEF9A3F7, 0xC67178F2,
        };

        /// <summary>
        /// Running chaining state, set by Reset and added to after each compressed block.
        /// </summary>
        private uint hash0;
        private uint hash1;
        private uint hash2;
        private uint hash3;
        private uint hash4;
        private uint hash5;
        private uint hash6;
        private uint hash7;

        /// <summary>
        /// Message schedule: slots 0 to 15 receive the block's words, and slots 16 to 63 are
        /// expanded from them in ProcessBlock.
        /// </summary>
        private UInt32[] words;
        private int wordOffset;
        /// <summary>
        /// Collects bytes until four form one word; wordBufferOffset counts how many are waiting.
        /// </summary>
        private byte[] wordBuffer;
        private int wordBufferOffset;
        /// <summary>
        /// Total message bytes fed so far, used for the length field in the padding.
        /// </summary>
        private long byteCount;

        internal PathEditor()
        {
            Reset();            
        }

        /// <summary>
        /// Also replaces the buffers, so no words from an earlier message survive.
        /// </summary>
        private void Reset()
        {
            wordBuffer = new byte[4];
            words = new UInt32[64];
            hash0 = 0x6a09e667;
            hash1 = 0xbb67ae85;
            hash2 = 0x3c6ef372;
            hash3 = 0xa54ff53a;
            hash4 = 0x510e527f;
            hash5 = 0x9b05688c;
            hash6 = 0x1f83d9ab;
            hash7 = 0x5be0cd19;
            wordOffset = 0;
            wordBufferOffset = 0;
            byteCount = 0;
        }

        internal override byte[] ResolveImage(byte[] data, int offset, int count)
        {
            byte[] output = new byte[DigestLength];
            Reset();
            Update(data, offset, count);
            // The returned count is always 32, and output is already sized for it.
            int processed = DoFinal(output, 0);
            return output;
        }

        private UInt32 ReadUInt32BigEndian(byte[] data, int offset)
        {            
            UInt32 result = (UInt32)data[offset] << 24;
            result |= (UInt32)data[offset + 1] << 16;
            result |= (UInt32)data[offset + 2] << 8;
            result |= (UInt32)data[offset + 3];
            return result;
        }

        internal void FormatDatabase(UInt32 value, byte[] output, int offset)
        {
            output[offset] = (byte)(value >> 24);
            output[offset + 1] = (byte)(value >> 16);
            output[offset + 2] = (byte)(value >> 8);
            output[offset + 3] = (byte)(value);
        }

        private void Update(byte input)
        {
            wordBuffer[wordBufferOffset++] = input;
            if (wordBufferOffset == wordBuffer.Length)
            {
                ProcessWord(wordBuffer, 0);
                wordBufferOffset = 0;
            }
            byteCount++;
        }

        private void Update(byte[] input, int offset, int count)
        {
            // Drains bytes one at a time until any partly filled word is complete, so later words
            // stay aligned.
            while (wordBufferOffset != 0 && count > 0)
            {
                Update(input[offset]);
                offset++;
                count--;
            }

            // Whole words go straight from the input; the strict comparison leaves up to four
            // bytes for the byte loop, e.g. count 10 handles two words here and two bytes below.
            while (count > wordBuffer.Length)
            {
                ProcessWord(input, offset);
                offset += wordBuffer.Length;
                count -= wordBuffer.Length;
                // ProcessWord does not count bytes, so the total is advanced here.
                byteCount += (long)(wordBuffer.Length);
            }

            for (; count > 0; count--)
            {
                Update(input[offset]);
                offset++;
            }
        }

        private void Finish()
        {
            // Captured before padding, because the padding bytes also go through Update and raise
            // byteCount.
            long bits = byteCount << 3;
            // A single 1 bit marks the end of the message, followed by zero bytes until the
            // current word is complete.
            Update((byte)0x80);

            while (wordBufferOffset != 0)
            {
                Update(0x00);
            }

            // For an empty message the padding forms the word 0x80000000 in slot 0, bits is 0, and
            // one block is compressed.
            ProcessLength(bits);
            ProcessBlock();
        }

        private void ProcessWord(byte[] input, int offset)
        {
            words[wordOffset++] = ReadUInt32BigEndian(input, offset);
            if (wordOffset == 16)
            {
                ProcessBlock();
            }
        }

        private void ProcessLength(long bitLength)
        {
            // Slots 14 and 15 hold the length; if the padding has already filled slot 14, that
            // block is compressed first and the length goes into a fresh, cleared block.
            if (wordOffset > 14)
            {
                ProcessBlock();
            }

            // High and low halves of the 64-bit bit count, in big-endian word order.
            words[14] = (UInt32)(bitLength >> 32);
            words[15] = (UInt32)bitLength;
        }

        private int DoFinal(byte[] output, int offset)
        {
            Finish();
            FormatDatabase(hash0, output, offset);
            FormatDatabase(hash1, output, offset + 4);
            FormatDatabase(hash2, output, offset + 8);
            FormatDatabase(hash3, output, offset + 12);
            FormatDatabase(hash4, output, offset + 16);
            FormatDatabase(hash5, output, offset + 20);
            FormatDatabase(hash6, output, offset + 24);
            FormatDatabase(hash7, output, offset + 28);
            return DigestLength;
        }

        private void ProcessBlock()
        {
            // Expands the 16 block words to 64 schedule words, each built from four earlier ones.
            for (int i = 16; i <= 63; i++)
            {
                words[i] = Sigma1(words[i - 2]) + words[i - 7] + Sigma0(words[i - 15]) + words[i - 16];
            }

            UInt32 a, b, c, d, e, f, g, h;

            a = hash0;
            b = hash1;
            c = hash2;
            d = hash3;
            e = hash4;
            f = hash5;
            g = hash6;
            h = hash7;

            int j = 0;
            // Eight passes of eight rounds give all 64 rounds. The roles of a to h rotate through
            // the statements instead of the variables being shifted each round, so after eight
            // rounds every variable is back in its place.
            for (int i = 0; i < 8; i++)
            {
                // Each round adds the round constant and schedule word at j, mixes the result into
                // the variable acting as d, then adds the majority term.
                h += Sum1Choose(e, f, g) + roundConstants[j] + words[j];
                d += h;
                h += Sum0Majority(a, b, c);

                j++;

                g += Sum1Choose(d, e, f) + roundConstants[j] + words[j];
                c += g;
                g += Sum0Majority(h, a, b);

                j++;

                f += Sum1Choose(c, d, e) + roundConstants[j] + words[j];
                b += f;
                f += Sum0Majority(g, h, a);

                j++;

                e += Sum1Choose(b, c, d) + roundConstants[j] + words[j];
                a += e;
                e += Sum0Majority(f, g, h);

                j++;

                d += Sum1Choose(a, b, c) + roundConstants[j] + words[j];
                h += d;
                d += Sum0Majority(e, f, g);

                j++;

                c += Sum1Choose(h, a, b) + roundConstants[j] + words[j];
                g += c;
                c += Sum0Majority(d, e, f);

                j++;

                b += Sum1Choose(g, h, a) + roundConstants[j] + words[j];
                f += b;
                b += Sum0Majority(c, d, e);

                j++;

                a += Sum1Choose(f, g, h) + roundConstants[j] + words[j];
                e += a;
                a += Sum0Majority(b, c, d);

                j++;
            }

            // Adding the working values back into the state chains this block to the next.
            hash0 += a;
            hash1 += b;
            hash2 += c;
            hash3 += d;
            hash4 += e;
            hash5 += f;
            hash6 += g;
            hash7 += h;
            wordOffset = 0;
            // Slots 16 to 63 are rewritten for every block, so clearing the first sixteen is
            // enough for the padding to start from zeros.
            Array.Clear(words, 0, 16);
        }

        private static uint Sum1Choose(uint x, uint y, uint z)
        {
            // Each shift paired with its complement is a 32-bit right rotation, here by 6, 11 and
            // 25. The second term takes bits of y where x is 1 and bits of z where x is 0.
            return ((x << 26 | x >> 6) ^ (x << 21 | x >> 11) ^ (x << 7 | x >> 25)) + ((y ^ z) & x ^ z);
        }

        private static uint Sum0Majority(uint x, uint y, uint z)
        {
            // Right rotations by 2, 13 and 22, plus the bitwise majority of x, y and z.
            return ((x << 30 | x >> 2) ^ (x << 19 | x >> 13) ^ (x << 10 | x >> 22)) + ((x ^ y) & z | x & y);
        }

        private static uint Sigma0(uint x)
        {
            // Rotations by 7 and 18 and a plain shift by 3; the shift drops bits instead of
            // wrapping them.
            return (x << 25 | x >> 7) ^ (x << 14 | x >> 18) ^ x >> 3;
        }

        private static uint Sigma1(uint x)
        {
            // Rotations by 17 and 19 and a plain shift by 10.
            return (x << 15 | x >> 17) ^ (x << 13 | x >> 19) ^ x >> 10;
        }
    }
}
