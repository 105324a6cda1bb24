/*
 * Accumulates bits packed most-significant-bit first into a growable byte array, with the length
 * counted in bits. Every append reserves a zeroed byte at each byte boundary so that later bits
 * can be OR-ed in. Stored bits can be read by index, XOR-ed with another set, printed as 0/1 text
 * or exposed as the raw array.
 */
namespace MivaFen.Wpf
{
    using System;
    using System.Text;

    internal sealed class AssistantSet
    {
        int length;
        byte[] buffer;
        private const int InitialCapacity = 32;

        internal AssistantSet()
        {
            length = 0;
            buffer = new byte[InitialCapacity];
        }

        internal int ConnectStub(int index)
        {
            if (index < 0 || index >= this.length)
            {
                throw new IndexOutOfRangeException(ActivatorDictionary.CopyFunction(29896));
            }

            // Bit 10 sits in byte 1 at shift 7-2=5, so the first bit of each byte is its highest
            // bit.
            return (buffer[index >> 3] & 0xFF) >> (7 - (index & 7)) & 1;
        }

        internal int ViewIcon()
        {
            return length;
        }

        internal int TestCondition()
        {
            // Rounds the bit count up to whole bytes, e.g. 9 bits give 16>>3 = 2.
            return length + 7 >> 3;
        }

        internal void FindStub(int bit)
        {
            if (bit != 0 && bit != 1)
            {
                throw new ArgumentOutOfRangeException(ActivatorDictionary.CopyFunction(29907));
            }

            int bitOffset = this.length & 7;

            // At a byte boundary a zero byte is reserved and the 8-bit advance is undone, so the
            // byte exists and is clear before the OR below.
            if (bitOffset == 0)
            {
                AppendByte(0);
                this.length -= 8;
            }

            this.buffer[this.length >> 3] |= (byte)(bit << (7 - bitOffset));
            this.length++;
        }

        internal void PublishConnection(int value, int bitCount)
        {
            if (bitCount < 0 || bitCount > InitialCapacity)
            {
                throw new ArgumentOutOfRangeException(ActivatorDictionary.CopyFunction(29914));
            }

            int remaining = bitCount;

            while (remaining > 0)
            {
                // Whole bytes are written only while the length is aligned, because AppendByte
                // overwrites the full byte at length>>3; e.g. value 0x1FF with 9 bits at length 0
                // writes 0xFF, then writes the last bit, 1, through FindStub.
                if ((this.length & 7) == 0 && remaining >= 8)
                {
                    int nextByte = value >> remaining - 8 & 255;
                    AppendByte(nextByte);
                    remaining -= 8;
                }
                else
                {
                    int nextBit = value >> remaining - 1 & 1;
                    FindStub(nextBit);
                    remaining--;
                }
            }
        }

        internal void LoadEditor(AssistantSet other)
        {
            for (int count = other.ViewIcon(), index = 0; index < count; index++)
            {
                FindStub(other.ConnectStub(index));
            }
        }

        internal void DeployTextFile(AssistantSet other)
        {
            // Covers this set's byte count, so the other buffer must hold at least that many
            // bytes.
            for (int byteCount = this.length + 7 >> 3, index = 0; index < byteCount; index++)
            {
                this.buffer[index] = (byte)(this.buffer[index] ^ other.buffer[index]);
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(length);

            for (int index = 0; index < length; index++)
            {
                if (ConnectStub(index) == 0)
                {
                    builder.Append('0');
                }
                else if (ConnectStub(index) == 1)
                {
                    builder.Append('1');
                }
            }

            return builder.ToString();
        }

        internal byte[] InsertPartition()
        {
            // Returns the internal array itself, which can be longer than TestCondition bytes.
            return buffer;
        }

        private void AppendByte(int value)
        {
            // Callers only reach this at a byte boundary; a full array doubles, e.g. from 32 to 64
            // bytes.
            if (this.length >> 3 == buffer.Length)
            {
                byte[] newBuffer = new byte[this.buffer.Length << 1];
                Array.Copy(this.buffer, 0, newBuffer, 0, this.buffer.Length);
                this.buffer = newBuffer;
            }

            this.buffer[this.length >> 3] = (byte)value;
            this.length += 8;
        }
    }
}
