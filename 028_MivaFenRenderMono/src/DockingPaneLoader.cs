#if SharedLibrary
using MivaFen.Rendering;
#endif
using MivaFen.Core;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal abstract class DockingPaneLoader : PdfStream
    {
        protected PdfRenderingSurface userDataInitialized;
        protected long handlerSet;
        protected long filterList;

        internal DockingPaneLoader(PdfRenderingSurface valueProvider)
        {
            this.userDataInitialized = valueProvider;
            this.filterList = 0;
        }

        internal PdfRenderingSurface PublishAssistant
        {
            get
            {
                return this.userDataInitialized;
            }
        }

        public override long Length
        {
            get
            {
                return this.handlerSet;
            }
        }

        public override long Position
        {
            get
            {
                return this.filterList;
            }

            set
            {
                if (this.handlerSet <= 0)
                {
                    return;
                }

                this.filterList = value > this.handlerSet ? this.handlerSet : value;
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

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    this.filterList = offset;
                    break;
                case SeekOrigin.Current:
                    this.filterList += offset;
                    break;
                case SeekOrigin.End:
                    this.filterList = this.handlerSet + offset;
                    break;
            }

            if (this.filterList < 0)
            {
                this.filterList = 0;
            }

            if (this.filterList > this.handlerSet)
            {
                this.filterList = this.handlerSet;
            }

            return this.filterList;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}
