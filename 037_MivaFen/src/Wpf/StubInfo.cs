/*
 * Presents a window of a given length over another stream, starting where that stream stood at
 * construction. Position and Length are relative to that start. Reads are clipped at the window
 * end, and setting Position seeks the inner stream to the start plus the offset. Writes, Flush and
 * the Can properties pass straight to the inner stream and do not move the window's Position.
 */
namespace MivaFen.Wpf
{
    using System.IO;
    using MivaFen.Core;

    internal class StubInfo : PdfStream
    {
        private Stream urlMap;
        /// <summary>
        /// Offset within the window, advanced by reads and set through Position.
        /// </summary>
        private long colorHandle;
        /// <summary>
        /// Absolute offset in the inner stream where the window begins.
        /// </summary>
        private long previousData;
        /// <summary>
        /// Window length; SetLength changes only this value, never the inner stream.
        /// </summary>
        private long valuesAvailable;

        internal StubInfo(Stream userDataAvailable, long userDataInitialized)
        {
            this.urlMap = userDataAvailable;
            this.valuesAvailable = userDataInitialized;
            this.colorHandle = 0;
            this.previousData = userDataAvailable.Position;
        }

        public override long Length
        {
            get
            {
                return this.valuesAvailable;
            }
        }

        public override long Position
        {
            get
            {
                return this.colorHandle;
            }

            set
            {
                // Values at or past Length, or equal to the current one, are ignored and no seek
                // happens: with Length 100, setting 100 leaves Position where it was.
                if (value != this.Position && value < this.valuesAvailable)
                {
                    this.colorHandle = value;
                    var seek = this.urlMap.Seek(this.previousData + this.colorHandle, SeekOrigin.Begin);
                }
            }
        }

        public override bool CanRead
        {
            get
            {
                return this.urlMap.CanRead;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return this.urlMap.CanWrite;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return this.urlMap.CanSeek;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Clip so a read cannot pass the window end: at Position 95 of 100, a request for 10
            // reads at most 5.
            if (this.colorHandle + count > this.valuesAvailable)
            {
                count = (int)(this.valuesAvailable - this.colorHandle);
            }

            var data = this.urlMap.Read(buffer, offset, count);

            // Advance by the bytes actually read, which may be fewer than requested.
            this.colorHandle += data;
            return data;
        }

        public override int ReadByte()
        {
            if (this.colorHandle < this.valuesAvailable)
            {
                // Position counts the byte before the inner stream returns it.
                this.colorHandle++;
                return this.urlMap.ReadByte();
            }

            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // The inner stream advances here but the window's Position does not.
            this.urlMap.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            this.urlMap.WriteByte(value);
        }

        public override void SetLength(long value)
        {
            this.valuesAvailable = value;
        }

        public override void Flush()
        {
            this.urlMap.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    this.Position = offset;
                    break;
                case SeekOrigin.Current:
                    this.Position = this.Position + offset;
                    break;
                case SeekOrigin.End:
                    // From End, the offset is added to Length. With Length 100, Seek(-3, End)
                    // lands at 97.
                    this.Position = this.valuesAvailable + offset;
                    break;
                default:
                    break;
            }

            // Returns the resulting Position, which stays unchanged when the Position setter
            // ignored the target.
            return this.Position;
        }
    }
}
