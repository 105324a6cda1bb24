/*
 * Reads values of any bit width, most significant bit first, from a byte stream, and switches to a
 * second chained stream when the first ends. Leftover bits of the last byte are buffered, so each
 * ReadBits call resumes where the previous one stopped.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    internal class SolutionEditor : BitStreamReader
    {
        /// <summary>
        /// Stream switched to when the current one hits end of data; it is cleared once used.
        /// </summary>
        private Stream previousVersion;
        private int dataPosition;
        private int activeNode;

        internal SolutionEditor() { }

        public SolutionEditor(Stream dataPosition) : base(dataPosition) { }

        /// <summary>
        /// The first stream given becomes the current one; later calls only set the follow-on
        /// stream.
        /// </summary>
        internal override void BatchBuildTemplate(Stream dataPosition)
        {
            if (this.stream == null)
            {
                this.stream = dataPosition;
                this.previousVersion = null;
            }
            else
            {
                this.previousVersion = dataPosition;
            }
        }

        public override int ReadBits(int bitCount)
        {
            int batchBuildTemplate;

            if (bitCount <= this.dataPosition)
            {
                this.dataPosition -= bitCount;
                // Example: with 3 buffered bits 110 of 0xB6, reading 2 bits leaves 1 buffered and
                // returns (0xB6 >> 1) & 3 = 3.
                batchBuildTemplate = (this.activeNode >> this.dataPosition) & ((1 << bitCount) - 1);
            }
            else
            {
                // Unread bytes times eight plus buffered bits; a shortfall returns -1 only when no
                // follow-on stream exists.
                var dataPosition = (this.stream.Length - this.stream.Position) * 8 + this.dataPosition;

                if (bitCount > dataPosition && this.previousVersion == null)
                {
                    batchBuildTemplate = -1;
                }
                else
                {
                    batchBuildTemplate = this.activeNode & ((1 << this.dataPosition) - 1);
                    bitCount -= this.dataPosition;
                    this.dataPosition = 0;

                    // Takes whole bytes while more than eight bits remain, leaving one to eight
                    // bits for the final byte.
                    for (; bitCount > 8; bitCount -= 8)
                    {
                        var activeNode = this.stream.ReadByte();

                        if (activeNode == -1)
                        {
                            this.stream = this.previousVersion;
                            this.previousVersion = null;
                            activeNode = this.stream.ReadByte();
                        }

                        batchBuildTemplate = (batchBuildTemplate << 8) | (byte)activeNode;
                    }

                    if (bitCount > 0)
                    {
                        this.activeNode = this.stream.ReadByte();

                        if (this.activeNode == -1)
                        {
                            this.stream = this.previousVersion;
                            this.previousVersion = null;
                            this.activeNode = this.stream.ReadByte();
                        }

                        // The bits of this byte that are not returned stay buffered for the next
                        // call.
                        this.dataPosition = 8 - bitCount;
                        batchBuildTemplate = (batchBuildTemplate << bitCount) | (this.activeNode >> this.dataPosition);
                    }
                }
            }

            return batchBuildTemplate;
        }
    }
}
