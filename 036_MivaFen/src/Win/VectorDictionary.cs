/*
 * Exposes a window of a base stream as a stream of its own, starting where the base stream was
 * positioned at construction and spanning a given length. Position and reads count from 0 in mPos,
 * and every seek moves the base stream to mDelta plus mPos. Writes, flushing and the capability
 * checks pass straight through to the base stream.
 */
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class VectorDictionary : PdfStream
    {
        #region Private Fields

        private System.IO.Stream mBase;
        private long mPos;
        private long mDelta;
        private long mLength;

        #endregion Private Fields

        internal VectorDictionary(System.IO.Stream stream, long length)
        {
            mBase = stream;
            mLength = length;
            mPos = 0;
            mDelta = stream.Position;
        }

        #region Public Properties

        public override long Length
        {
            get { return mLength; }
        }

        public override long Position
        {
            get
            {
                return mPos;
            }
            set
            {
                // Values equal to the current position, or at or beyond mLength, are ignored
                // without error and the base stream is not moved; with mDelta 100 and length 50,
                // setting 10 seeks the base to 110 while setting 50 does nothing.
                if (value != Position)
                {
                    if (value < mLength)
                    {
                        mPos = value;
                        mBase.Seek(mDelta + mPos, System.IO.SeekOrigin.Begin);
                    }
                }
            }
        }

        public override bool CanRead
        {
            get { return mBase.CanRead; }
        }

        public override bool CanWrite
        {
            get { return mBase.CanWrite; }
        }

        public override bool CanSeek
        {
            get { return mBase.CanSeek; }
        }

        #endregion Public Properties

        #region Public Methods

        public override int Read(byte[] buffer, int offset, int count)
        {
            // The count is clamped to the bytes left in the window, and mPos advances by what the
            // base actually returned, which can be fewer.
            if (mPos + count > mLength)
            {
                count = (int)(mLength - mPos);
            }
            int num = mBase.Read(buffer, offset, count);
            mPos += num;
            return num;
        }

        public override int ReadByte()
        {
            if (mPos < mLength)
            {
                mPos += 1;
                return mBase.ReadByte();
            }
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Bytes go to the base stream at its own position; neither mPos nor mLength changes.
            mBase.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            mBase.WriteByte(value);
        }

        public override void SetLength(long value)
        {
            // Only the window length changes; the base stream keeps its length.
            mLength = value;
        }

        public override void Flush()
        {
            mBase.Flush();
        }

        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case System.IO.SeekOrigin.Begin:
                    // Begin and Current go through the Position setter, so its range rules apply
                    // to them too.
                    Position = offset;
                    break;

                case System.IO.SeekOrigin.Current:
                    Position = Position + offset;
                    break;

                case System.IO.SeekOrigin.End:
                    // For End, the offset is added to Length, so a negative offset moves back
                    // from the end and a zero offset places Position at the end.
                    if (offset == 0)
                    {
                        // Set directly because the Position setter rejects a value equal to
                        // mLength; with length 50, an offset of -5 lands at 45 and +5 leaves
                        // Position unchanged.
                        mPos = mLength;
                        mBase.Seek(mDelta + mPos, System.IO.SeekOrigin.Begin);
                    }
                    else
                    {
                        Position = mLength + offset;
                    }
                    break;
            }
            return Position;
        }
        #endregion Public Methods
    }
}
