/*
 * Two abstract stream bases expose a rendering surface's pixels as a read-only, seekable stream.
 * ControlService keeps the surface, the length in settings and the read position, and leaves Read
 * to subclasses. ToolboxQueue adds a WriteTo that copies from the current position to the end.
 * Writes are discarded and single-byte reads report end of stream, so data comes out only through
 * Read.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal abstract class ToolboxQueue : ControlService
    {
        internal ToolboxQueue(PdfRenderingSurface input) :base(input) {}

        public override void WriteTo(System.IO.Stream stream)
        {
            // Reads 64 KiB chunks until one comes back short; a length that is an exact multiple
            // of 64 KiB ends with a zero-byte write.
            byte[] buffer = new byte[65536];
            int readCount = buffer.Length;
            long position = Position;

            while (readCount == buffer.Length)
            {
                readCount = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, readCount);
            }

            // The starting position is restored, so WriteTo leaves the stream where it was.
            Position = position;
        }
    }

    internal abstract class ControlService : Core.PdfStream
    {
        protected PdfRenderingSurface source;
        protected long settings;
        protected long position;

        internal ControlService(PdfRenderingSurface input)
        {
            source = input;
            position = 0L;
        }
        internal PdfRenderingSurface SearchConnection
        {
            get { return source; }
        }

        public override long Length
        { get { return settings; } }

        public override long Position
        {
            get { return position; }
            // Values above Length become Length, and when Length is 0 the set has no effect.
            set { if (settings > 0) { position = value > settings ? settings : value; } }
        }

        public override bool CanRead
        { get { return true; } }

        public override bool CanWrite
        { get { return false; } }

        public override bool CanSeek
        { get { return true; } }

        public override int ReadByte()
        {
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count) { }

        public override void WriteByte(byte value) { }

        public override void SetLength(long value) { }

        public override void Flush() { }

        /// <summary>
        /// With End as the origin the offset is added, so a negative offset moves back from
        /// the end. The result is clamped to the range 0 to Length.
        /// </summary>
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case System.IO.SeekOrigin.Begin:
                    position = offset; break;
                case System.IO.SeekOrigin.Current:
                    position += offset; break;
                case System.IO.SeekOrigin.End:
                    position = settings + offset; break;
            }

            // Unlike the Position setter, Seek also clamps below zero and still runs when Length
            // is 0, leaving the position at 0.
            if (position < 0)
            { position = 0; }
            if (position > settings)
            { position = settings; }

            return position;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}
