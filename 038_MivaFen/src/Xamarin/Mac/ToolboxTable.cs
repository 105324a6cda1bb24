/*
 * Exposes a fixed-length window of another stream, starting at wherever that stream stood when the
 * window was built, with positions counted from that start. Setting Position seeks the base stream
 * to startOffset plus the local position. Read and ReadByte clip to the window and advance the
 * local position. Writes, Flush and the Can* properties pass straight through to the base stream.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class ToolboxTable : MivaFen.Core.PdfStream
    {
        // members
        System.IO.Stream baseStream;
        long currentPosition;
        /// <summary>
        /// Base stream position at construction, so local position p maps to base offset
        /// startOffset + p.
        /// </summary>
        long startOffset;
        long streamLength;

        //----------------------------------------------------------------------------------
        //                     ********** PUBLIC SECTION **********
        //----------------------------------------------------------------------------------
        // Constructors
        //----------------------------------------------------------------------------------

        internal ToolboxTable(Stream stream, long length)
        {
            this.baseStream = stream;
            this.streamLength = length;
            this.currentPosition = 0;
            this.startOffset = stream.Position;
        }

        public override long Length
        {
            get { return this.streamLength; }
        }

        public override long Position
        {
            get { return this.currentPosition; }

            set
            {
                if (value != Position)
                {
                    // Only a changed value below streamLength is applied. Example: on a 100-byte
                    // window, setting 100 or more leaves both the local position and the base
                    // stream where they are.
                    if (value < this.streamLength)
                    {
                        this.currentPosition = value;
                        long position = this.baseStream.Seek(this.startOffset + this.currentPosition, SeekOrigin.Begin);
                    }
                }
            }
        }

        public override bool CanRead
        {
            get { return this.baseStream.CanRead; }
        }

        public override bool CanWrite
        {
            get { return this.baseStream.CanWrite; }
        }

        public override bool CanSeek
        {
            get { return this.baseStream.CanSeek; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Clips the request to what is left of the window. Example: length 100, position 95,
            // count 10 gives count 5. Bytes come from the base stream's current place, so it must
            // already sit at startOffset + currentPosition.
            if ((this.currentPosition + count) > this.streamLength)
            {
                count = (int)(this.streamLength - this.currentPosition);
            }
            int readCount = this.baseStream.Read(buffer, offset, count);
            this.currentPosition += readCount;
            return readCount;
        }

        public override int ReadByte()
        {
            // At the window end it returns -1 without touching the base stream.
            if (this.currentPosition < this.streamLength)
            {
                this.currentPosition++;
                return this.baseStream.ReadByte();
            }
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            this.baseStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            this.baseStream.WriteByte(value);
        }

        public override void SetLength(long value)
        {
            // Only the window shrinks or grows; the base stream keeps its own length.
            this.streamLength = value;
        }

        public override void Flush()
        {
            this.baseStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    Position = offset;
                    break;
                case SeekOrigin.Current:
                    Position = Position + offset;
                    break;
                case SeekOrigin.End:
                    // Here offset is added to the end. Example: length 100, offset -10 gives
                    // position 90.
                    Position = this.streamLength + offset;
                    break;
            }

            // Returns Position after the assignment, so a target the setter rejected yields the
            // unchanged position.
            return Position;
        }
    } // End of ToolboxTable class
} // End of namespace
