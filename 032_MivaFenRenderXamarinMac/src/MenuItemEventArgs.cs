/*
 * A read-only, seekable stream base over a rendering surface that tracks only a length and a
 * position. Writing, SetLength and Flush do nothing, and ReadByte and Peek report -1, so derived
 * classes supply the reading. Seek and the Position setter keep the position no higher than
 * m_Length.
 */
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Exceptions;

namespace MivaFen.Render.Xamarin.Mac
{
    abstract class MenuItemEventArgs : PdfStream
    {
        protected PdfRenderingSurface m_PdfRenderingSurface;
        /// <summary>
        /// The constructor leaves this at 0 for derived classes to fill in.
        /// </summary>
        protected long m_Length;
        protected long m_Position;

        internal MenuItemEventArgs(PdfRenderingSurface data)
        {
            m_PdfRenderingSurface = data;
            m_Position = 0;
        }

        internal PdfRenderingSurface CloneTeltanex
        {
            get
            {
                return m_PdfRenderingSurface;
            }
        }

        public override long Length
        {
            get { return m_Length; }
        }

        public override long Position
        {
            get
            {
                return m_Position;
            }

            set
            {
                // While m_Length is 0, assignments are dropped; otherwise values above m_Length
                // are cut to it.
                if (m_Length > 0)
                {
                    m_Position = (value > m_Length) ? m_Length : value;
                }
            }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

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

        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case System.IO.SeekOrigin.Begin:
                    {
                        m_Position = offset;
                        break;
                    }
                case System.IO.SeekOrigin.Current:
                    {
                        m_Position += offset;
                        break;
                    }
                case System.IO.SeekOrigin.End:
                    {
                        // With End as the origin, the offset is added, so a negative offset
                        // moves back from the end.
                        m_Position = m_Length + offset;
                        break;
                    }
            }

            // Clamps to [0, m_Length]: with length 100 at position 90, Seek(20, Current) gives
            // 100.
            if (m_Position < 0) m_Position = 0;
            if (m_Position > m_Length) m_Position = m_Length;
            return m_Position;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}
