/*
 * Read-only, seekable stream base bound to a PdfRenderingSurface, with currentData as the length
 * and parentId as the position. The constructor sets the position to 0 but not the length, which
 * stays 0 until a derived class assigns it. Writes, SetLength and Flush do nothing, and ReadByte
 * and Peek return -1.
 */
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal abstract class TemplateDictionary : PdfStream
    {
        protected PdfRenderingSurface nextNode;

        protected long currentData;
        protected long parentId;

        internal TemplateDictionary(PdfRenderingSurface surface)
            : base()
        {
            this.nextNode = surface;
            this.parentId = 0;
        }

        internal PdfRenderingSurface EditOptions
        {
            get { return this.nextNode; }
        }

        public override long Length
        {
            get { return this.currentData; }
        }

        public override long Position
        {
            get { return this.parentId; }
            set
            {
                // With a length of 0 the setter ignores the value. Otherwise only the upper bound
                // is clamped, so a negative value is stored as given, unlike Seek.
                if (this.currentData > 0)
                {
                    this.parentId = (value > this.currentData) ? this.currentData : value;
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
            // -1 is the stream convention for end of stream.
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
        /// The End origin adds the offset to the length, so a negative offset moves
        /// backwards. The result is always clamped into the range 0 to the length.
        /// </summary>
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case System.IO.SeekOrigin.Begin:
                    this.parentId = offset;
                    break;
                case System.IO.SeekOrigin.Current:
                    this.parentId += offset;
                    break;
                case System.IO.SeekOrigin.End:
                    // An origin not listed leaves the position as it was before the clamps below.
                    this.parentId = this.currentData + offset;
                    break;
            }

            if (this.parentId < 0)
            {
                this.parentId = 0;
            }

            if (this.parentId > this.currentData)
            {
                this.parentId = this.currentData;
            }

            return this.parentId;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}
