using System;
using System.IO;
using System.IO.Compression;

namespace MivaFen.NetCore
{
    /// <summary>
    /// The zlib (RFC 1950) codec that ZlibBaseStream drives: the caller sets the input window
    /// (InputBuffer, NextIn, AvailableBytesIn) and the output window (OutputBuffer, NextOut,
    /// AvailableBytesOut), then calls Deflate to deflate or Inflate to inflate.
    /// Returns 0 (more to do), 1 (stream end) or -5 (nothing to do). No copy of the library holds
    /// a deflate engine, so the framework's DeflateStream does the compression work; the inflater
    /// gathers its input and decodes it when the input ends or a finish is asked for.
    /// </summary>
    internal class ZlibCodec
    {
        internal byte[] InputBuffer;
        internal int NextIn;
        internal int AvailableBytesIn;
        internal byte[] OutputBuffer;
        internal int NextOut;
        internal int AvailableBytesOut;
        internal CompressionStrategy Strategy;

        private MemoryStream pending;
        private int pendingRead;
        private DeflateStream deflater;
        private Adler32 adler;
        private long checksum = 1;
        private MemoryStream gathered;
        private bool header;
        private bool finished;

        /// <summary>
        /// Starts inflating; with expectHeader the two-byte zlib header comes first.
        /// </summary>
        internal int InitializeInflate(bool expectHeader)
        {
            this.header = expectHeader;
            this.gathered = new MemoryStream();
            return 0;
        }

        /// <summary>
        /// Starts deflating at the given level (0 stores, 1 to 3 favour speed); with wantHeader
        /// the zlib header and the Adler-32 trailer frame the data.
        /// </summary>
        internal int InitializeDeflate(CompressionLevel level, bool wantHeader)
        {
            this.header = wantHeader;
            this.pending = new MemoryStream();
            this.adler = new Adler32();
            if (wantHeader)
            {
                this.pending.WriteByte(0x78);
                this.pending.WriteByte(0x9C);
            }

            System.IO.Compression.CompressionLevel compressionLevel = (int)level == 0 ? System.IO.Compression.CompressionLevel.NoCompression : (int)level <= 3 ? System.IO.Compression.CompressionLevel.Fastest : System.IO.Compression.CompressionLevel.Optimal;
            this.deflater = new DeflateStream(this.pending, compressionLevel, true);
            return 0;
        }

        internal int Deflate(FlushType flush)
        {
            if (this.AvailableBytesIn > 0 && !this.finished)
            {
                this.deflater.Write(this.InputBuffer, this.NextIn, this.AvailableBytesIn);
                if (this.header)
                {
                    this.checksum = this.adler.Checksum(this.checksum, this.InputBuffer, this.NextIn, this.AvailableBytesIn);
                }
                this.NextIn += this.AvailableBytesIn;
                this.AvailableBytesIn = 0;
            }

            if (flush == FlushType.Finish && !this.finished)
            {
                this.deflater.Dispose();
                if (this.pending.Length == (this.header ? 2 : 0))
                {
                    // DeflateStream writes nothing for empty input; a deflate stream needs one final block.
                    this.pending.WriteByte(0x03);
                    this.pending.WriteByte(0x00);
                }
                if (this.header)
                {
                    this.pending.WriteByte((byte)(this.checksum >> 24));
                    this.pending.WriteByte((byte)(this.checksum >> 16));
                    this.pending.WriteByte((byte)(this.checksum >> 8));
                    this.pending.WriteByte((byte)this.checksum);
                }
                this.finished = true;
            }

            return this.Drain();
        }

        internal int Inflate(FlushType flush)
        {
            bool hadInput = this.AvailableBytesIn > 0;
            if (hadInput && !this.finished)
            {
                this.gathered.Write(this.InputBuffer, this.NextIn, this.AvailableBytesIn);
                this.NextIn += this.AvailableBytesIn;
                this.AvailableBytesIn = 0;
            }

            if (!this.finished && (!hadInput || flush == FlushType.Finish))
            {
                this.Inflate();
            }

            if (!this.finished)
            {
                return hadInput ? 0 : -5;
            }

            return this.Drain();
        }

        internal void EndDeflate()
        {
            if (this.deflater != null)
            {
                this.deflater.Dispose();
            }
        }

        internal int EndInflate()
        {
            this.gathered = null;
            return 0;
        }

        /// <summary>
        /// Decodes everything gathered so far. Damaged data keeps what was decoded before the
        /// damage.
        /// </summary>
        private void Inflate()
        {
            this.pending = new MemoryStream();
            byte[] data = this.gathered.ToArray();
            int start = this.header && data.Length >= 2 ? 2 : 0;

            try
            {
                using (DeflateStream inflater = new DeflateStream(new MemoryStream(data, start, data.Length - start), System.IO.Compression.CompressionMode.Decompress))
                {
                    byte[] buffer = new byte[16384];
                    int count;
                    while ((count = inflater.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        this.pending.Write(buffer, 0, count);
                    }
                }
            }
            catch (InvalidDataException)
            {
            }

            this.finished = true;
        }

        /// <summary>
        /// Copies produced bytes into the output window; 1 once everything is out.
        /// </summary>
        private int Drain()
        {
            int available = (int)this.pending.Length - this.pendingRead;
            int count = Math.Min(available, this.AvailableBytesOut);
            if (count > 0)
            {
                Array.Copy(this.pending.GetBuffer(), this.pendingRead, this.OutputBuffer, this.NextOut, count);
                this.pendingRead += count;
                this.NextOut += count;
                this.AvailableBytesOut -= count;
            }

            return this.finished && this.pendingRead == this.pending.Length ? 1 : 0;
        }
    }
}
