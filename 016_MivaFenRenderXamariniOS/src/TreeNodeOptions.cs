/*
 * An abstract read-only, seekable stream base over a rendering surface: filterLength holds the
 * length and variableToken the position. Subclasses set the length and read the bytes. Seek clamps
 * the position to 0 through the length. The write members do nothing, and ReadByte and Peek return
 * -1 whatever the position.
 */
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal abstract class TreeNodeOptions : PdfStream
    {
        protected PdfRenderingSurface pathToken;

        /// <summary>
        /// Stream length; it stays 0 until a subclass sets it.
        /// </summary>
        protected long filterLength;
        protected long variableToken;

        internal TreeNodeOptions(PdfRenderingSurface uriCount)
        {
            pathToken = uriCount;
            variableToken = 0;
        }

        internal PdfRenderingSurface CleanMemory
        {
            get { return pathToken; }
        }

        public override long Length
        {
            get { return filterLength; }
        }

        public override long Position
        {
            get { return variableToken; }
            set
            {
                // Ignored while the length is 0, and values past the end are cut back to the
                // length.
                if (filterLength <= 0L)
                    return;
                variableToken = (value > filterLength ? filterLength : value);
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

        /// <summary>
        /// Write, WriteByte, SetLength and Flush are empty, so writes are dropped and the length
        /// cannot be changed through the stream.
        /// </summary>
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
                    variableToken = offset;
                    break;
                case System.IO.SeekOrigin.Current:
                    variableToken += offset;
                    break;
                case System.IO.SeekOrigin.End:
                    // From End, a negative offset moves backwards from the length, as Stream
                    // expects.
                    variableToken = filterLength + offset;
                    break;
            }

            // Clamps the result into 0 through the length: with length 100, Seek(-10, End) gives
            // 90 and Seek(200, Begin) gives 100.
            if (variableToken < 0)
                variableToken = 0;

            if (variableToken > filterLength)
                variableToken = filterLength;

            return variableToken;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}
