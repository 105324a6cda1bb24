/*
 * Reads bits most significant first, like its base, but can carry on into a queued second stream
 * once the current one reaches its end. It returns -1 without consuming anything when too few bits
 * remain and nothing is queued.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    internal class BitStreamReaderEx : BitStreamReader
    {
        private Stream newStream;
        /// <summary>
        /// These fields are separate from the base class's private fields of the same names;
        /// ReadBits here reads and updates only these.
        /// </summary>
        private int bitsAvailable;
        private int accumValue;

        internal BitStreamReaderEx()
        { }

        public BitStreamReaderEx(Stream stream) : base(stream) { }

        /// <summary>
        /// The first stream attached becomes current; a later one is queued as the follow-on, and a
        /// further call replaces it.
        /// </summary>
        internal override void AttachEmulator(Stream newStream)
        {
            if (this.stream == null)
            {
                this.stream = newStream;
                this.newStream = null;
            }
            else
            {
                this.newStream = newStream;
            }
        }

        public override int ReadBits(int bitCount)
        {
            int av = -1;

            if (bitCount <= this.bitsAvailable)
            {
                this.bitsAvailable -= bitCount;
                av = (this.accumValue >> this.bitsAvailable) & ((1 << bitCount) - 1);
            }
            else
            {
                var availeableBits = ((this.stream.Length - this.stream.Position) * 8) + this.bitsAvailable;

                // With 2 bits buffered and 1 byte left, 10 bits are available, so a 12-bit request
                // returns -1.
                if (bitCount > availeableBits && this.newStream == null)
                    return -1;

                av = this.accumValue & ((1 << this.bitsAvailable) - 1);
                bitCount -= this.bitsAvailable;
                this.bitsAvailable = 0;


                for (; bitCount > 8; bitCount -= 8)
                {
                    var val = this.stream.ReadByte();
                    if (val == -1)
                    {
                        // At the end of the current stream, switch to the queued one and clear it,
                        // so each queued stream allows one switch.
                        this.stream = this.newStream;
                        this.newStream = null;
                        val = this.stream.ReadByte();
                    }
                    av = (av << 8) | (byte)val;
                }

                if (bitCount > 0)
                {
                    this.accumValue = this.stream.ReadByte();

                    if (this.accumValue == -1)
                    {
                        this.stream = this.newStream;
                        this.newStream = null;
                        this.accumValue = this.stream.ReadByte();
                    }


                    // Keeps the unused low bits of the last byte read: with 2 bits still needed, 6
                    // bits stay buffered for the next call.
                    this.bitsAvailable = 8 - bitCount;

                    av = (av << bitCount) | (this.accumValue >> this.bitsAvailable);
                }
            }

            return av;
        }
    }
}
