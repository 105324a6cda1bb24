using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Read-only seekable stream over an image buffer; writes, flushes and length changes do
    /// nothing.
    /// </summary>
    internal abstract class AddinOptions : TeltanexManager
    {
        protected FormAttribute managerInitialized;
        protected long activeMessage;
        protected long lastPropStore;

        internal AddinOptions(FormAttribute attachmentInfo)
        {
            this.managerInitialized = attachmentInfo;
            this.lastPropStore = 0;
        }

        internal FormAttribute DetachRegistry
        {
            get
            {
                return this.managerInitialized;
            }
        }

        public override long Length
        {
            get
            {
                return this.activeMessage;
            }
        }

        /// <summary>
        /// When the length is zero the setter does nothing. Otherwise values past the end are
        /// clamped to the length.
        /// </summary>
        public override long Position
        {
            get
            {
                return this.lastPropStore;
            }
            set
            {
                if (this.activeMessage > 0)
                {
                    this.lastPropStore = value > this.activeMessage ? this.activeMessage : value;
                }
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// ReadByte always returns -1, so only the block Read gives data.
        /// </summary>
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
        /// For SeekOrigin.End the offset is added to the length, so a negative offset moves
        /// back from the end. The result is clamped to the range 0 to Length.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    this.lastPropStore = offset;
                    break;
                case SeekOrigin.Current:
                    this.lastPropStore += offset;
                    break;
                case SeekOrigin.End:
                    this.lastPropStore = this.activeMessage + offset;
                    break;
            }

            if (this.lastPropStore < 0)
            {
                this.lastPropStore = 0;
            }

            if (this.lastPropStore > this.activeMessage)
            {
                this.lastPropStore = this.activeMessage;
            }

            return this.lastPropStore;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}
