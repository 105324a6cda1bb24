/*
 * Presents a rendering surface as a read-only, seekable stream whose length is m_Size and whose
 * position is m_Offset. Writes, SetLength and Flush do nothing; ReadByte and Peek always report
 * end of data. CommandTree adds WriteTo, which copies from the current position through Read in 64
 * KB chunks and then restores the position.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.IO;
    using MivaFen.Core;

    internal abstract class CommandTree : MemoryResolver
    {
        internal CommandTree(Rendering.RenderingSurfaces.PdfRenderingSurface rs) : base(rs)
        {
        }

        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int count = buffer.Length;
            long position = Position;

            // Stops after the first short read. For example, 150000 bytes are read as 65536, 65536
            // and then 18928. When the remainder fills the buffer exactly, one extra read returns
            // 0 and writes nothing.
            while (count == buffer.Length)
            {
                count = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, count);
            }

            // Restoring the position lets the stream be copied again or read afterwards from the
            // same place.
            Position = position;
        }
    }

    internal abstract class MemoryResolver : PdfStream
    {
        protected Rendering.RenderingSurfaces.PdfRenderingSurface m_rs;

        /// <summary>
        /// Stays 0 unless a derived class sets it; a 0 makes Length 0 and makes the Position setter
        /// do nothing.
        /// </summary>
        protected long m_Size;

        protected long m_Offset;

        internal MemoryResolver(Rendering.RenderingSurfaces.PdfRenderingSurface rs) : base()
        {
            m_rs = rs;
            m_Offset = 0;
        }

        internal Rendering.RenderingSurfaces.PdfRenderingSurface SaveSelection
        {
            get { return m_rs; }
        }

        public override long Length
        {
            get { return m_Size; }
        }

        public override long Position
        {
            get
            {
                return m_Offset;
            }

            set
            {
                if (m_Size > 0)
                {
                    // Values past the end are clamped to m_Size; only Seek also clamps values
                    // below 0.
                    m_Offset = value > m_Size ? m_Size : value;
                }
            }
        }

        public override bool CanRead { get { return true; } }

        public override bool CanWrite { get { return false; } }

        public override bool CanSeek { get { return true; } }

        public override int ReadByte()
        {
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        public override void WriteByte(byte value)
        {
        }

        public override void SetLength(long value)
        {
        }

        public override void Flush()
        {
        }

        /// <summary>
        /// SeekOrigin.End adds the offset, so a negative offset moves back from the end; the
        /// result is always clamped into 0..m_Size.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin: m_Offset = offset; break;
                case SeekOrigin.Current: m_Offset += offset; break;
                case SeekOrigin.End: m_Offset = m_Size + offset; break;
            }

            if (m_Offset < 0)
            {
                m_Offset = 0;
            }

            if (m_Offset > m_Size)
            {
                m_Offset = m_Size;
            }

            return m_Offset;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}
